// Stand-in for the automation host's system-manager tree items: an in-memory item with a name,
// type, sub type, id, its own item XML (ProduceXml/ConsumeXml), children, variables (inputs and
// outputs), variable links, the items of an imported process image (ImportXml), or a project
// nested at it. Written from the callers of part 002's interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;

namespace Host
{
    public class TreeItem : ITcSmTreeItem9, _ITcSmTreeItem, ITcVariable2, ITcModuleInstance
    {
        /// <summary>Variable groups as get_Var/get_VarCount number them.</summary>
        public const int Inputs = 1, Outputs = 2;

        private readonly List<ITcSmTreeItem> children = new List<ITcSmTreeItem>();
        private readonly List<TreeItem>[] vars = { null, new List<TreeItem>(), new List<TreeItem>() };
        private readonly List<Link> links = new List<Link>();
        private readonly List<TreeItem> imported = new List<TreeItem>();
        private readonly XmlDocument custom = new XmlDocument();
        private string lastXmlError = string.Empty;

        public TreeItem(SystemManager systemManager, ITcSmTreeItem parent, string name, TREEITEMTYPES type, int subType = 0, string subTypeName = "")
        {
            SystemManager = systemManager;
            Parent = parent;
            Name = name;
            ItemType = (int)type;
            ItemSubType = subType;
            ItemSubTypeName = subTypeName ?? string.Empty;
            TreeItemId = systemManager.NextId();
            custom.AppendChild(custom.CreateElement("TreeItem"));
        }

        /// <summary>Short id of a root item ("TIID"); roots are found and named by it in paths.</summary>
        public string ShortName { get; set; }
        /// <summary>Names the item answers in QueryTreeItems besides its sub type name.</summary>
        public List<string> Categories { get; } = new List<string>();
        /// <summary>The XML of a module instance given by ImportXml.</summary>
        public string ModuleInstanceXml { get; private set; }
        public IList<ITcSmTreeItem> Children { get { return children; } }
        /// <summary>
        /// The project the host nested at this item (a nested hierarchy takes the item's place): a
        /// lookup of the item's path answers the project's own tree item.
        /// </summary>
        public TwinCAT.XAE.Automation.ITcHierarchyNode NestedProject { get; set; }

        public SystemManager SystemManager { get; }
        ITcSysManager12 ITcSmTreeItem7.SystemManager { get { return SystemManager; } }
        ITcSysManager12 ITcSmTreeItem8.SystemManager { get { return SystemManager; } }
        ITcSysManager12 ITcSmTreeItem9.SystemManager { get { return SystemManager; } }

        public string Name { get; set; }
        public int ItemType { get; }
        public int ItemSubType { get; set; }
        public string ItemSubTypeName { get; }
        public string Comment { get; set; } = string.Empty;
        public ITcSmTreeItem Parent { get; internal set; }
        public DISABLED_STATE Disabled { get; set; }
        public uint TreeItemId { get; }
        public uint ToolWindowId { get { return 0; } }
        public object Project { get { return null; } }
        public object VSProjectItem { get { return null; } }
        public string LanguageIndependentName { get { return Name; } }
        public bool SaveInOwnFile { get; set; }
        public bool SignFile { get; set; }
        public bool EncryptFile { get; set; }
        public string ObjectProtectionLevel { get; set; } = string.Empty;
        public bool PvDisable { get; set; }
        public bool PvParameter { get; set; }
        public bool PvLink { get; set; }
        public bool PvDefine { get; set; }
        public TCPV_PARA_VALUES PvSParameter { get; set; }
        public int ResourcesCount { get { return 0; } }
        public void ClaimResources(int resourceIdx = 1) { }

        public string PathName
        {
            get
            {
                if (Parent == null)
                    return ShortName ?? Name;
                return Parent.PathName + "^" + Name;
            }
        }

        public int ChildCount { get { return children.Count + vars[Inputs].Count + vars[Outputs].Count; } }

        // The order the host counts and indexes an item's children in: child items, then input and output variables.
        internal IEnumerable<ITcSmTreeItem> ChildrenAndVariables() { return children.Concat(vars[Inputs]).Concat(vars[Outputs]); }

        /// <summary>The items below this one: the nested project's own item first (the host lists the project below the item it made), then the children and variables.</summary>
        public IEnumerator GetEnumerator()
        {
            var nested = NestedProject == null ? Enumerable.Empty<ITcSmTreeItem>() : new ITcSmTreeItem[] { NestedProject.SysManTreeItem };
            return nested.Concat(ChildrenAndVariables()).ToList().GetEnumerator();
        }

        public ITcSmTreeItem this[int n] { get { return ChildrenAndVariables().ElementAt(n - 1); } }

        public ITcTreeItemCollection ChildItems { get { return new TreeItemCollection(ChildrenAndVariables()); } }

        #region Children

        public ITcSmTreeItem LookupChild(string bstrName)
        {
            ITcSmTreeItem item = this;
            foreach (string segment in bstrName.Split('^'))
            {
                TreeItem own = item as TreeItem;
                ITcSmTreeItem next = own != null ? own.FindChild(segment) : item.LookupChild(segment);
                if (next == null)
                    throw new ArgumentException(string.Format("Child '{0}' not found in '{1}'", segment, item.PathName));
                TreeItem slot = next as TreeItem;
                item = slot != null && slot.NestedProject != null ? slot.NestedProject.SysManTreeItem : next;
            }
            return item;
        }

        internal ITcSmTreeItem FindChild(string name)
        {
            return ChildrenAndVariables().FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds an item made elsewhere (e.g. the nested safety project's adapter) as child.</summary>
        public void AddChild(ITcSmTreeItem child, string before = "")
        {
            int index = string.IsNullOrEmpty(before) ? children.Count : children.FindIndex(c => c.Name == before);
            children.Insert(index < 0 ? children.Count : index, child);
            if (child is TreeItem own)
                own.Parent = this;
        }

        public ITcSmTreeItem CreateChild(string bstrName, int nSubType = 0, string bstrBefore = "", object vInfo = null)
        {
            if (string.IsNullOrEmpty(bstrName))
                throw new ArgumentException("A child needs a name");
            if (FindChild(bstrName) != null)
                throw new ArgumentException(string.Format("'{0}' already has a child '{1}'", PathName, bstrName));
            // Below SAFETY the info names the project file of the safety project the host nests there.
            bool nest = ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_PROJECTDEF && SystemManager.NestedProjectFactory != null && vInfo is string;
            // Here the child's item type follows only the parent's type, through ChildTypeOf, and
            // nSubType is merely stored. In the host, the sub type picks the kind of item that is
            // made.
            var child = new TreeItem(SystemManager, this, bstrName, ChildTypeOf((TREEITEMTYPES)ItemType), nSubType, nest ? null : vInfo as string);
            AddChild(child, bstrBefore);
            if (nest)
            {
                child.NestedProject = SystemManager.NestedProjectFactory((int)child.TreeItemId, (string)vInfo);
                if (child.NestedProject is IVsHierarchy project)
                    SystemManager.Solution?.AddVirtualProject(project, (uint)__VSADDVPFLAGS.ADDVP_AddToProjectWindow);
            }
            return child;
        }

        private static TREEITEMTYPES ChildTypeOf(TREEITEMTYPES type)
        {
            switch (type)
            {
                case TREEITEMTYPES.TREEITEMTYPE_DEVICEGRP: return TREEITEMTYPES.TREEITEMTYPE_DEVICE;
                case TREEITEMTYPES.TREEITEMTYPE_DEVICE: return TREEITEMTYPES.TREEITEMTYPE_BOX;
                case TREEITEMTYPES.TREEITEMTYPE_BOX: return TREEITEMTYPES.TREEITEMTYPE_BOX;
                case TREEITEMTYPES.TREEITEMTYPE_ADDTASKS: return TREEITEMTYPES.TREEITEMTYPE_TASK;
                case TREEITEMTYPES.TREEITEMTYPE_PROJECTDEF: return TREEITEMTYPES.TREEITEMTYPE_SAF_PROJECTDEF;
                default: return TREEITEMTYPES.TREEITEMTYPE_UNKNOWN;
            }
        }

        public void DeleteChild(string bstrName)
        {
            ITcSmTreeItem child = FindChild(bstrName);
            if (child == null)
                throw new ArgumentException(string.Format("Child '{0}' not found in '{1}'", bstrName, PathName));
            if ((child as TreeItem)?.NestedProject is IVsHierarchy project && SystemManager.Solution != null)
                ErrorHandler.ThrowOnFailure(SystemManager.Solution.RemoveVirtualProject(project, (uint)__VSREMOVEVPFLAGS.REMOVEVP_DontSaveHierarchy));
            SystemManager.Forget(child);
            if (!children.Remove(child))
                foreach (var group in vars.Skip(1))
                    group.Remove(child as TreeItem);
        }

        public void ExportChild(string bstrName, string bstrFile = "")
        {
            File.WriteAllText(bstrFile, LookupChild(bstrName).ProduceXml(true));
        }

        /// <summary>Creates a child from a file that ExportChild wrote.</summary>
        public ITcSmTreeItem ImportChild(string bstrFile = "", string bstrBefore = "", bool bReconnect = true, string bstrName = "")
        {
            var doc = new XmlDocument();
            doc.Load(bstrFile);
            return FromXml(doc.DocumentElement, bstrName, bstrBefore);
        }

        private TreeItem FromXml(XmlElement element, string name, string before)
        {
            if (string.IsNullOrEmpty(name))
                name = element.SelectSingleNode("ItemName").InnerText;
            var type = (TREEITEMTYPES)int.Parse(element.SelectSingleNode("ItemType").InnerText);
            var child = new TreeItem(SystemManager, this, name, type, int.Parse(element.SelectSingleNode("ItemSubType").InnerText),
                element.SelectSingleNode("ItemSubTypeName").InnerText);
            if (type == TREEITEMTYPES.TREEITEMTYPE_VAR)
                vars[element.SelectSingleNode("VarDef/VarInOut") is XmlNode io && io.InnerText == "1" ? Outputs : Inputs].Add(child);
            else
                AddChild(child, before);
            child.ConsumeXml(element.OuterXml);
            child.Name = name;
            foreach (XmlElement sub in element.SelectNodes("ChildItems/TreeItem"))
                child.FromXml(sub, null, "");
            return child;
        }

        /// <summary>
        /// Here only the sub type number changes, and bAggressive and vInfo are ignored. The child
        /// keeps its type, variables, links and XML, whereas the host turns it into an item of the
        /// new sub type.
        /// </summary>
        public ITcSmTreeItem2 ChangeChildSubType(string bstrChild, int nNewSubType, bool bAggressive = true, object vInfo = null)
        {
            var child = (TreeItem)LookupChild(bstrChild);
            child.ItemSubType = nNewSubType;
            return child;
        }

        public int CompareItem(ITcSmTreeItem pItem, bool bRecursive = true)
        {
            return string.CompareOrdinal(ProduceXml(bRecursive), pItem.ProduceXml(bRecursive));
        }

        #endregion

        #region Variables and links

        /// <summary>Adds a variable (inputs or outputs) of the given type and size in bits.</summary>
        public TreeItem AddVariable(int inOut, string name, string varType, int bitSize)
        {
            var variable = new TreeItem(SystemManager, this, name, TREEITEMTYPES.TREEITEMTYPE_VAR);
            variable.ConsumeXml(string.Format("<TreeItem><VarDef><VarInOut>{0}</VarInOut><VarType>{1}</VarType><VarBitSize>{2}</VarBitSize></VarDef></TreeItem>",
                inOut == Outputs ? 1 : 0, varType, bitSize));
            vars[inOut].Add(variable);
            return variable;
        }

        /// <summary>The n-th variable (1-based) of a group; group 0 is read as inputs.</summary>
        public ITcSmTreeItem get_Var(int nInOut, int n)
        {
            return vars[nInOut == Outputs ? Outputs : Inputs][n - 1];
        }

        public int get_VarCount(int nInOut)
        {
            return vars[nInOut == Outputs ? Outputs : Inputs].Count;
        }

        private class Link
        {
            public TreeItem Partner;
            public int Offs, OffsVar, Size;
        }

        internal void AddLink(TreeItem partner, int offs, int offsVar, int size)
        {
            if (links.All(l => l.Partner != partner))
                links.Add(new Link { Partner = partner, Offs = offs, OffsVar = offsVar, Size = size });
        }

        internal void RemoveLink(TreeItem partner)
        {
            links.RemoveAll(l => partner == null || l.Partner == partner);
        }

        public int LinkCount { get { return links.Count; } }
        public ITcSmTreeItem GetLinkedVariable(int n) { return links[n].Partner; }
        public string GetPathOfLinkedVariable(int n) { return links[n].Partner.PathName; }

        public void GetLinkedVariableOffsSize(int n, out int offs, out int offsVar, out int size)
        {
            offs = links[n].Offs;
            offsVar = links[n].OffsVar;
            size = links[n].Size;
        }

        /// <summary>The host's link dialog: nobody answers it here, the links stay as they are.</summary>
        public void OpenLinkToDialog(string bstrFilter) { }

        public void AddLinkToVariable(string bstrLinkToVar, int offs, int offsVar, int size)
        {
            SystemManager.LinkVariables(PathName, bstrLinkToVar, offs, offsVar, size);
        }

        #endregion

        #region XML

        public string ProduceXml(bool bRecursive = true)
        {
            var doc = new XmlDocument();
            doc.LoadXml(custom.OuterXml);
            XmlElement root = doc.DocumentElement;
            XmlNode first = root.FirstChild;
            foreach (var field in new[] {
                Tuple.Create("ItemName", Name), Tuple.Create("PathName", PathName), Tuple.Create("ItemType", ItemType.ToString()),
                Tuple.Create("ItemSubType", ItemSubType.ToString()), Tuple.Create("ItemSubTypeName", ItemSubTypeName),
                Tuple.Create("ObjectId", TreeItemId.ToString()), Tuple.Create("ChildCount", ChildCount.ToString()),
                Tuple.Create("Disabled", (Disabled != DISABLED_STATE.SMDS_NOT_DISABLED).ToString().ToLowerInvariant()) })
            {
                XmlElement e = doc.CreateElement(field.Item1);
                e.InnerText = field.Item2;
                root.InsertBefore(e, first);
            }
            if (bRecursive && ChildCount > 0)
            {
                XmlElement childItems = doc.CreateElement("ChildItems");
                foreach (ITcSmTreeItem child in this)
                {
                    var childDoc = new XmlDocument();
                    childDoc.LoadXml(child.ProduceXml(true));
                    childItems.AppendChild(doc.ImportNode(childDoc.DocumentElement, true));
                }
                root.AppendChild(childItems);
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Takes the name (ItemName) and disabled state, and keeps every other element as the item's
        /// own XML, an element of the same name replacing the one held.
        /// </summary>
        public void ConsumeXml(string bstrXML)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(bstrXML);
            }
            catch (XmlException ex)
            {
                lastXmlError = ex.Message;
                throw new ArgumentException(ex.Message, ex);
            }
            foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                switch (e.Name)
                {
                    case "ItemName": Name = e.InnerText; break;
                    case "Disabled": Disabled = e.InnerText == "true" ? DISABLED_STATE.SMDS_DISABLED : DISABLED_STATE.SMDS_NOT_DISABLED; break;
                    case "PathName": case "ItemType": case "ItemSubType": case "ItemSubTypeName": case "ObjectId": case "ChildCount": case "ChildItems": break;
                    default:
                        XmlNode held = custom.DocumentElement.SelectSingleNode(e.Name);
                        XmlNode taken = custom.ImportNode(e, true);
                        if (held != null)
                            custom.DocumentElement.ReplaceChild(taken, held);
                        else
                            custom.DocumentElement.AppendChild(taken);
                        break;
                }
            }
            lastXmlError = string.Empty;
        }

        public string GetLastXmlError() { return lastXmlError; }

        /// <summary>
        /// Takes a module instance's process image as the host does: the items of the image imported
        /// before go (with their links), each data area becomes a child item holding its symbols
        /// as variables (inputs for an input area, outputs for an output area; the bit size of a
        /// base type the image declares).
        /// </summary>
        public void ImportXml(string bstrXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(bstrXml);
            foreach (TreeItem old in imported)
            {
                foreach (TreeItem variable in old.ChildrenAndVariables())
                    SystemManager.Forget(variable);
                children.Remove(old);
            }
            imported.Clear();
            foreach (XmlElement area in doc.SelectNodes("/TcModuleInstance/Module/DataAreas/DataArea"))
            {
                var child = new TreeItem(SystemManager, this, area.SelectSingleNode("Name").InnerText, TREEITEMTYPES.TREEITEMTYPE_VARGRP);
                AddChild(child);
                imported.Add(child);
                int inOut = ((XmlElement)area.SelectSingleNode("AreaNo")).GetAttribute("AreaType").StartsWith("Output") ? Outputs : Inputs;
                foreach (XmlElement symbol in area.SelectNodes("Symbol"))
                {
                    string type = symbol.SelectSingleNode("BaseType")?.InnerText ?? string.Empty;
                    XmlNode bits = doc.SelectSingleNode("/TcModuleInstance/DataTypes/DataType[Name='" + type + "']/BitSize");
                    child.AddVariable(inOut, symbol.SelectSingleNode("Name").InnerText, type, bits != null ? int.Parse(bits.InnerText) : 0);
                }
            }
            ModuleInstanceXml = bstrXml;
        }

        #endregion
    }

    /// <summary>The host's collection of tree items.</summary>
    public class TreeItemCollection : ITcTreeItemCollection
    {
        private readonly List<ITcSmTreeItem> items;

        public TreeItemCollection(IEnumerable<ITcSmTreeItem> items) { this.items = items.ToList(); }

        public int Count { get { return items.Count; } }

        /// <summary>By 1-based index or by name.</summary>
        public ITcSmTreeItem7 this[object vIndex]
        {
            get
            {
                if (vIndex is string name)
                    return (ITcSmTreeItem7)items.FirstOrDefault(i => i.Name == name);
                return (ITcSmTreeItem7)items[Convert.ToInt32(vIndex) - 1];
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>The host's item enumerator: one item per Next, null at the end.</summary>
    public class EnumTreeItem : ITcSmEnumTreeItem
    {
        private readonly Queue<ITcSmTreeItem> items;

        public EnumTreeItem(IEnumerable<ITcSmTreeItem> items) { this.items = new Queue<ITcSmTreeItem>(items); }

        public void Next(uint celt, out ITcSmTreeItem rgVar, out uint pCeltFetched)
        {
            rgVar = items.Count > 0 ? items.Dequeue() : null;
            pCeltFetched = rgVar != null ? 1u : 0u;
        }
    }
}
