// Part of the host example (Visual Studio's part at the start): lists the alias device item templates
// the editor's package keeps in the user's template folder and adds devices from them to the opened
// project's group as the editor's commands add them once their dialogs (WPF, followed) are answered:
// new standard variables (the dialog's defaults), a PROFIsafe device (Add New Item with the package's
// template) and a terminal of the host's I/O tree (import from the I/O tree, linked to it). It prints
// the devices and deletes them again through the project's delete handler, so that the next start
// finds the example project as it was.
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;

namespace HostExample
{
    internal static class AliasDevices
    {
        private const string Handling = "Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.";

        public static void AddFromTemplates(object project, Host.SystemManager sysMan, string templates)
        {
            Console.WriteLine("Host: alias device item templates: {0}", string.Join(", ", Directory.GetFiles(templates, "*.sds", SearchOption.AllDirectories)
                .Select(f => f.Substring(templates.Length + 1)).OrderBy(f => f, StringComparer.Ordinal)));
            object directory = Loaded.Get(project, "AliasDeviceDirectory");
            object prototypes = Loaded.Get(directory, "AliasDevicePrototypeDirectory");
            Type typeClass = project.GetType().Assembly.GetType(Handling + "AliasDeviceType", true);
            Type kinds = project.GetType().Assembly.GetType(Handling + "AliasDeviceTypeEnum", true);
            Func<object, string> templateOf = type => (string)Loaded.Get(prototypes, "GetTemplateFilename", type);
            Func<string, int, uint, string> template = (kind, subType, vendor) => templateOf(Activator.CreateInstance(typeClass, Enum.Parse(kinds, kind), subType, vendor));

            object group = Loaded.Get(project, "FirstChild");
            while (Convert.ToString(Loaded.Get(group, "Type")) != "TwinSafeGroup")
                group = Loaded.Get(group, "NextSibling");
            uint groupId = (uint)Loaded.Get(group, "ID");
            string folder = (string)Loaded.Get(group, "Url");
            var added = new System.Collections.Generic.List<string>();

            // New standard variables: the dialog's defaults (the first input sub type with its default data type, "In"), two inputs.
            Type subTypes = project.GetType().Assembly.GetType(Handling + "StandardAliasDevice+StandardAliasDeviceSubType", true);
            object input = Enum.GetValues(subTypes).Cast<object>().First(t => t.ToString().StartsWith("In_"));
            object dataType = project.GetType().Assembly.GetType(Handling + "StandardAliasDeviceIO", true).GetMethod("GetDefaultDataTyp", new[] { subTypes }).Invoke(null, new[] { input });
            group.GetType().GetMethod("AddMultipleNewStandardAliasDevices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(string), typeof(string), typeof(string), typeof(uint) }, null)
                .Invoke(group, new object[] { template("Standard", (int)input, 0), "In", Loaded.Get(dataType, "Item1"), 2u });
            added.AddRange(new[] { "In 1.sds", "In 2.sds" });

            // Add New Item with the package's PROFIsafe template.
            var result = new VSADDRESULT[1];
            ErrorHandler.ThrowOnFailure(((IVsProject)project).AddItem(groupId, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "PROFIsafe 1.sds", 0, new[] { template("PROFIsafe", 0, 0) }, IntPtr.Zero, result));
            added.Add("PROFIsafe 1.sds");

            // Import from the I/O tree: an EL1904 box of the host's EtherCAT device, its FSoE module as the dialog's choice.
            var ioDevices = (Host.TreeItem)sysMan.LookupTreeItem("TIID");
            var device = new Host.TreeItem(sysMan, ioDevices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE, 111);
            ioDevices.AddChild(device);
            var box = new Host.TreeItem(sysMan, device, "Term 2 (EL1904)", TREEITEMTYPES.TREEITEMTYPE_BOX, 9099);
            device.AddChild(box);
            box.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><VendorId>#x00000002</VendorId></Info><Slot><Module><ModuleIdent>#x00001904</ModuleIdent></Module></Slot></Slave></EtherCAT></TreeItem>");
            var module = new Host.TreeItem(sysMan, box, "Module 1", (TREEITEMTYPES)60, 0x1904);
            box.AddChild(module);
            module.ConsumeXml("<TreeItem><EtherCAT><Module><SlotNo>0</SlotNo></Module></EtherCAT></TreeItem>");
            string imported = box.Name + " - " + module.Name + ".sds";
            object moduleType = typeClass.GetMethod("FromITcSmTreeItem").Invoke(null, new object[] { module });
            ErrorHandler.ThrowOnFailure(((IVsProject)project).AddItem(groupId, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, imported, 0, new[] { templateOf(moduleType) }, IntPtr.Zero, result));
            object node = Loaded.Get(project, "FindChild", Path.Combine(folder, imported));
            Console.WriteLine("Host: imported {0} from the I/O tree: {1}", imported, Loaded.Get(directory, "ImportFromIoTree", node, module.ProduceXml(true)));
            added.Add(imported);

            foreach (string file in added)
            {
                uint itemId;
                int found;
                ErrorHandler.ThrowOnFailure(((IVsProject)project).IsDocumentInProject(Path.Combine(folder, file), out found, new VSDOCUMENTPRIORITY[1], out itemId));
                object alias = found != 0 ? directory.GetType().GetMethod("GetAliasDevice", new[] { typeof(uint) }).Invoke(directory, new object[] { itemId }) : null;
                Console.WriteLine("Host: added {0}: {1}", file, alias == null ? "no device" : string.Format("{0} (SdsId {1}, {2}{3})", Loaded.Get(alias, "Name"), Loaded.Get(alias, "SdsId"),
                    Loaded.Get(Loaded.Get(alias, "Type"), "Type"), alias.GetType().GetProperty("ObjectId") != null ? ", linked to " + Loaded.Get(alias, "ObjectId") : ""));
                if (found != 0)
                    ErrorHandler.ThrowOnFailure(((IVsHierarchyDeleteHandler)project).DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage, itemId));
            }
        }
    }
}
