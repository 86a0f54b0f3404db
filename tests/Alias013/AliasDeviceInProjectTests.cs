using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using TCatSysManagerLib;
using Tests.Project013;
using Xunit;

namespace Tests.Alias013
{
    // Alias devices in a loaded project: the package's prototype directory (made as its Initialize makes it,
    // over the ESI folder setting) offers the ESI device and writes its item template; the
    // template added to a group becomes a device file with the next SdsId, which the project's
    // AliasDeviceDirectory takes as it is added; the device is linked to the FSoE module of a
    // terminal of the host's I/O tree only when the slot's module ident and vendor match.
    public class AliasDeviceInProjectTests : IDisposable
    {
        /// <summary>
        /// A per-instance temp folder for the ESI file and for the Templates subfolder handed to
        /// the prototype directory.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "aliasproject-" + Guid.NewGuid().ToString("N"));

        public AliasDeviceInProjectTests() { Directory.CreateDirectory(mFolder); }

        public void Dispose() { Directory.Delete(mFolder, true); }

        /// <summary>
        /// Builds a device, a box and a module under the I/O root looked up as "TIID"; each call
        /// adds a new device, so every terminal has its own.
        /// </summary>
        private static TreeItem Module(SystemManager sysMan, string name, string moduleIdent)
        {
            var ioDevices = (TreeItem)sysMan.LookupTreeItem("TIID");
            var device = new TreeItem(sysMan, ioDevices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE, 111);
            ioDevices.AddChild(device);
            var box = new TreeItem(sysMan, device, name, TREEITEMTYPES.TREEITEMTYPE_BOX, 9099);
            device.AddChild(box);
            // The box's slave XML carries the vendor and slot module ident that a device's link is
            // checked against.
            box.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><VendorId>#x00000002</VendorId></Info><Slot><Module><ModuleIdent>" + moduleIdent + "</ModuleIdent></Module></Slot></Slave></EtherCAT></TreeItem>");
            // The module's tree id is its ident read as hex after the "#x" prefix: "#x00001904"
            // gives 0x1904, which the tests compare with ObjectId.
            var module = new TreeItem(sysMan, box, "Module 1", (TREEITEMTYPES)60, Convert.ToInt32(moduleIdent.Substring(2), 16));
            box.AddChild(module);
            module.ConsumeXml("<TreeItem><EtherCAT><Module><SlotNo>0</SlotNo></Module></EtherCAT></TreeItem>");
            return module;
        }

        // Two terminals chosen in the import dialog (WPF, followed) added as ImportFromIO adds
        // them: each terminal's item template cloned into the group as "<terminal> - <module>.sds"
        // (no file opened) and linked to its terminal. One device opened as the shell opens it, with
        // Visual Studio's running document table among the services from the project's load on.
        [Fact]
        public void TerminalsImportedFromTheIoTreeBecomeDevicesThatLoadAsDocuments()
        {
            AliasDeviceFromEsiTests.EsiFile(mFolder);
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", mFolder);
            var sysMan = new SystemManager();
            TreeItem[] terminals = { Module(sysMan, "Term 2 (EL1904)", "#x00001904"), Module(sysMan, "Term 3 (EL1904)", "#x00001904") };
            // Writes a project with one group, Group1, whose folder lies beside the project file;
            // the FindChild paths below rely on this.
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable();
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file, sysMan, false, documents);
                var prototypes = SafetyProjects.Prototypes(project, Path.Combine(mFolder, "Templates"));
                var group = (SafetyFolderNode)project.FirstChild;
                var nodes = new System.Collections.Generic.List<SafetyFileNode>();
                foreach (TreeItem terminal in terminals)
                {
                    // For example "Term 2 (EL1904) - Module 1.sds": the box name, then the module
                    // name.
                    string name = terminal.Parent.Name + " - " + terminal.Name + ".sds";
                    var result = new VSADDRESULT[1];
                    // The template is the one the prototype directory holds for the type read from
                    // the terminal's tree item.
                    project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, name, 0, new[] { prototypes.GetTemplateFilename(AliasDeviceType.FromITcSmTreeItem(terminal)) }, IntPtr.Zero, result);
                    Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                    var node = (SafetyFileNode)project.FindChild(Path.Combine(Path.GetDirectoryName(file), "Group1", name));
                    // The import reads the terminal's XML and links the new node's device to that
                    // terminal, which is checked next through ObjectId.
                    project.AliasDeviceDirectory.ImportFromIoTree(node, terminal.ProduceXml(true));
                    Assert.Equal(terminal.TreeItemId, ((SafetyAliasDevice)project.AliasDeviceDirectory.GetAliasDevice(node)).ObjectId);
                    nodes.Add(node);
                }
                // SdsIds follow the order in which the devices were added, starting at 1.
                Assert.Equal(new[] { 1, 2 }, nodes.Select(n => project.AliasDeviceDirectory.GetAliasDevice(n).SdsId));

                // A doc data for the second node, made before the table registers it.
                var docData = new AliasDeviceDocData(project.Package, project, nodes[1].ID, Guid.Empty);
                uint cookie;
                // Registering first tells the doc data its cookie, hierarchy and item before
                // LoadDocData reads the file; this table was made without the file change service,
                // so it sets no watch.
                Assert.Equal(VSConstants.S_OK, documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, nodes[1].Url, project, nodes[1].ID, System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData), out cookie));
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(nodes[1].Url));
                // The loaded device keeps the link that the import stored.
                Assert.Equal(terminals[1].TreeItemId, ((SafetyAliasDevice)docData.AliasDevice).ObjectId);
            }
            finally
            {
                // Removes the written project folder even when an assert fails; the ESI folder is
                // left to Dispose.
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        // Visual Studio's query edit/save service when the file is kept (e.g. by source control):
        // no edit, and the save answered as set.
        private class KeptFile : QueryEditQuerySave, IVsQueryEditQuerySave2
        {
            /// <summary>
            /// The answer QuerySaveFile gives; the test sets it before each save.
            /// </summary>
            public tagVSQuerySaveResult Save;

            /// <summary>
            /// Because the class lists IVsQueryEditQuerySave2 again, these new methods take the
            /// base class's place in that interface's mapping, so callers going through the
            /// interface reach them.
            /// </summary>
            public new int QueryEditFiles(uint rgfQueryEdit, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pfEditVerdict, out uint prgfMoreInfo)
            {
                // Every edit is refused as cancelled by the user, whatever files are asked about.
                pfEditVerdict = (uint)tagVSQueryEditResult.QER_NoEdit_UserCanceled;
                prgfMoreInfo = 0;
                return VSConstants.S_OK;
            }

            public new int QuerySaveFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo, out uint pdwQSResult)
            {
                pdwQSResult = (uint)Save;
                return VSConstants.S_OK;
            }
        }

        // An edited device document whose file may not be written: a refused write keeps its
        // edits unsaved, a cancelled save prompt cancels, continuing without saving does not.
        [Fact]
        public void ADeviceDocumentThatIsNotWrittenStaysDirty()
        {
            AliasDeviceFromEsiTests.EsiFile(mFolder);
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", mFolder);
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            var documents = new Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable();
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file, null, false, documents);
                var prototypes = SafetyProjects.Prototypes(project, Path.Combine(mFolder, "Templates"));
                var result = new VSADDRESULT[1];
                project.AddItem(project.FirstChild.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Door.sds", 1, new[] { prototypes.GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x1904, 2)) }, IntPtr.Zero, result);
                var node = (SafetyFileNode)project.FindChild(Path.Combine(Path.GetDirectoryName(file), "Group1", "Door.sds"));
                var docData = new AliasDeviceDocData(project.Package, project, node.ID, Guid.Empty);
                uint cookie;
                Assert.Equal(VSConstants.S_OK, documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, node.Url, project, node.ID, System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData), out cookie));
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).LoadDocData(node.Url));
                // Marks the document changed, so it has edits to save before the saves below.
                docData.OnChanged();

                // The package's query edit/save service is replaced by the kept one: the old
                // registration is removed first, then the new one is added under the same service
                // type.
                var kept = new KeptFile();
                ((System.ComponentModel.Design.IServiceContainer)project.Package).RemoveService(typeof(SVsQueryEditQuerySave));
                ((System.ComponentModel.Design.IServiceContainer)project.Package).AddService(typeof(SVsQueryEditQuerySave), kept);
                // A direct Save with no file name is refused with E_ACCESSDENIED, and the edits
                // stay unsaved.
                Assert.Equal(VSConstants.E_ACCESSDENIED, ((IPersistFileFormat)docData).Save(null, 1, 0));
                Assert.True(docData.IsDirty);

                string saved;
                int canceled;
                // Cancelling the save prompt still returns S_OK but reports the save as cancelled.
                kept.Save = tagVSQuerySaveResult.QSR_NoSave_Cancel;
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out saved, out canceled));
                Assert.NotEqual(0, canceled);
                // Continuing without saving reports no cancel, yet nothing is written, so the
                // document stays dirty.
                kept.Save = tagVSQuerySaveResult.QSR_NoSave_Continue;
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)docData).SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out saved, out canceled));
                Assert.Equal(0, canceled);
                Assert.True(docData.IsDirty);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        [Fact]
        public void EsiDeviceFromItsTemplateJoinsTheProjectAndLinksToItsModuleOnly()
        {
            AliasDeviceFromEsiTests.EsiFile(mFolder);
            Environment.SetEnvironmentVariable("TC_ETHERCAT_INFO_DIR", mFolder);
            var sysMan = new SystemManager();
            TreeItem matching = Module(sysMan, "Term 2 (EL1904)", "#x00001904");
            TreeItem other = Module(sysMan, "Term 3 (EL2904)", "#x00002904");
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            try
            {
                // Loaded without a running document table; only the I/O tree matters here.
                SafetyProjectNode project = SafetyProjects.Load(file, sysMan);
                var prototypes = SafetyProjects.Prototypes(project, Path.Combine(mFolder, "Templates"));
                // The prototype directory wrote this template for the ESI type when it was made.
                string template = prototypes.GetTemplateFilename(new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x1904, 2));
                Assert.True(File.Exists(template));

                var group = (SafetyFolderNode)project.FirstChild;
                var result = new VSADDRESULT[1];
                project.AddItem(group.ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, "Door.sds", 1, new[] { template }, IntPtr.Zero, result);
                Assert.Equal(VSADDRESULT.ADDRESULT_Success, result[0]);
                var node = (SafetyFileNode)project.FindChild(Path.Combine(Path.GetDirectoryName(file), "Group1", "Door.sds"));
                // The directory made an EsiFsoeAliasDevice for the node as it was added, with
                // SdsId 1 as the project's first device.
                var device = Assert.IsType<EsiFsoeAliasDevice>(project.AliasDeviceDirectory.GetAliasDevice(node));
                Assert.Equal(1, device.SdsId);

                // The other terminal's module ident 0x2904 differs from the device's 0x1904, so it
                // is not linked and the mapping returns false; the matching terminal is linked,
                // and ObjectId takes its tree id.
                Assert.False(device.CreateMappingTo(other.ProduceXml(false)));
                Assert.True(device.CreateMappingTo(matching.ProduceXml(false)));
                Assert.Equal(matching.TreeItemId, device.ObjectId);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }
}
