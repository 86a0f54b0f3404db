// The host example's safe motion step: the host's I/O tree gets an EtherCAT device with an
// EL6910 and two one-axis drives (the shipped settings' device ids, the drive module of the
// layout's ESI file, each box with the AMS address the host gives it), and the safe motion wizard
// is made as its command makes it (the command's system-manager lookup needs
// Marshal.GetTypedObjectForIUnknown, which crashes Mono). Its pages are WPF: their actions are
// taken as the pages take them (drives chosen with encoder and safety functions, projects, the
// EL6910 as master, safe addresses), then its OnFinished writes the drive and master projects,
// the host nests them below SAFETY (the solution's OnAfterOpenProject has the package's listener
// put each opened project's process image into its box) and the wizard maps the drives'
// connections in the master's process image. Its closing message dialog is WPF (followed).
// Prints the projects, the master terminal's variables and their links, and removes the
// projects' folders it wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TCatSysManagerLib;
using TwinCAT.XAE.Automation;

namespace HostExample
{
    internal static class SafeMotion
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private static object Get(object o, string name) { return o.GetType().GetProperty(name, Any).GetValue(o); }
        private static void Set(object o, string name, object value) { o.GetType().GetProperty(name, Any).SetValue(o, value); }
        private static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        private static object New(Type type, params object[] args) { return Activator.CreateInstance(type, Any, null, args, null); }
        private static IEnumerable<object> Items(object o, string name) { return ((IEnumerable)Get(o, name)).Cast<object>(); }

        /// <summary>The box XML the host holds for an EtherCAT slave: its AMS address, device ids and slot module.</summary>
        private static string SlaveXml(string netId, int physAddr, string productCode, string module)
        {
            return "<TreeItem><EtherCAT><AmsAddress><AmsNetId>" + netId + "</AmsNetId><AmsPort>" + physAddr + "</AmsPort></AmsAddress><Slave><Info><PhysAddr>" + physAddr
                + "</PhysAddr><VendorId>2</VendorId><ProductCode>" + productCode + "</ProductCode></Info>" + module + "</Slave></EtherCAT></TreeItem>";
        }

        internal static void Run(object node, Host.SystemManager sysMan)
        {
            object package = Get(node, "Package");
            string folder = Path.GetDirectoryName(sysMan.ProjectFile);
            var existing = new HashSet<string>(Directory.GetDirectories(folder));
            var ethercat = (Host.TreeItem)sysMan.LookupTreeItem("TIID").CreateChild("Device 2 (EtherCAT)");
            var master = (Host.TreeItem)ethercat.CreateChild("Term 3 (EL6910)", 0, "", "EL6910");
            master.ConsumeXml(SlaveXml(sysMan.TargetNetId, 1003, "#x1AFE3052", ""));
            var drives = new List<Host.TreeItem>();
            foreach (int n in new[] { 1, 2 })
            {
                var drive = (Host.TreeItem)ethercat.CreateChild("Drive " + n, 0, "", "AX8108");
                drive.ConsumeXml(SlaveXml(sysMan.TargetNetId, 1003 + n, "#x1FC13052", "<Slot><Module><ModuleIdent>#x00670071</ModuleIdent><Name>Safe drive axis</Name></Module></Slot>"));
                drives.Add(drive);
            }
            foreach (Host.TreeItem box in drives.Concat(new[] { master }))
                box.Categories.Add("TwinSAFELogic");

            Type wizardType = package.GetType().Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.SafeMotionWizard", true);
            object wizard = New(wizardType, package, new Dictionary<string, ITcSysManager4> { { "Plant", sysMan } });
            Call(wizard, "InitData");
            Set(wizard, "SelectedDeviceType", "AX891x");
            // The device page: both drives of the tree; the feedback page: each channel's encoder;
            // the safety function page: SS2/SOS on drive 1, STO/SS1 on drive 2 (two projects).
            var chosen = drives.Select(d => Items(wizard, "Devices").Single(m => Get(m, "TcTreeItemXml") != null && Get(Get(m, "TcTreeItemXml"), "TcTreeItem") == d)).ToList();
            Assembly editor = wizardType.Assembly;
            string[] functions = { "SS2_SOS", "STO_SS1" };
            for (int i = 0; i < chosen.Count; i++)
            {
                object device = chosen[i];
                Set(device, "IsSelected", true);
                object channel = Items(device, "Channels").Single();
                New(editor.GetType(wizardType.Namespace + ".ChannelFeedbackSelectionViewModel", true), device, channel, Get(device, "FeedbackChoiceGenerator"));
                Call(wizard, "OnEncodersSelected");
                object function = Items(channel, "SafetyFunctions").First(f => (string)Get(f, "FunctionName") == functions[i]);
                Set(New(editor.GetType(wizardType.Namespace + ".SafetyFunctionViewModel", true), function, Get(channel, "Name"), Get(device, "Name")), "IsSelected", true);
            }
            Call(wizard, "OnSafetyFunctionsSelected");
            Call(wizard, "OnProjectsSelected");
            // The master logic page: the EL6910's project takes both drives; the safe address page: the proposed addresses.
            object masterProject = Items(wizard, "MasterLogicProjects").Single();
            Set(Items(masterProject, "TargetDevices").Single(), "LocalSafeAddress", 10u);
            for (int i = 0; i < chosen.Count; i++)
            {
                Set(chosen[i], "MasterLogicProject", masterProject);
                Set(chosen[i], "LocalSafeAddress", (uint)(11 + i));
            }
            Console.WriteLine("SafeMotion: drive projects {0}, master project {1} on {2}", string.Join(", ", Items(wizard, "Projects").Select(p => Get(p, "ProjectName"))),
                Get(masterProject, "ProjectName"), master.Name);
            try
            {
                Call(wizard, "OnFinished");
            }
            catch (TargetInvocationException ex)
            {
                // Its closing MultiMessageDialog is WPF; the wizard reports that failure in another WPF dialog.
                Console.WriteLine("SafeMotion: OnFinished ends in its WPF message dialogs ({0}): followed", ex.GetBaseException().GetType().Name);
            }
            foreach (ITcSmTreeItem project in sysMan.LookupTreeItem("TISC").Cast<ITcSmTreeItem>())
                Console.WriteLine("SafeMotion: below SAFETY {0}", project.Name);
            foreach (ITcSmTreeItem area in master.Children)
                foreach (ITcSmTreeItem variable in area.Cast<ITcSmTreeItem>())
                {
                    var links = (ITcVariable2)variable;
                    Console.WriteLine("SafeMotion: {0} {1}: {2} link(s) {3}", area.Name, variable.Name, links.LinkCount,
                        string.Join(", ", Enumerable.Range(0, links.LinkCount).Select(l => links.GetPathOfLinkedVariable(l))));
                }
            foreach (Host.TreeItem drive in drives)
                Console.WriteLine("SafeMotion: {0} holds {1} items of its project's process image (README: the drives' side)", drive.Name, drive.Children.Count);
            // The example's run leaves the host's folder as it found it.
            foreach (string written in Directory.GetDirectories(folder).Where(d => !existing.Contains(d)))
                Directory.Delete(written, true);
        }
    }
}
