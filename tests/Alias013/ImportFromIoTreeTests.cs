/*
 * Builds one EtherCAT device in a fresh system manager with three terminals, each holding a module
 * of item type 60 with subtypes 190, 290 and 999, plus a BK1120 coupler that holds a KL1904
 * terminal. The filter handed to SelectFromIOTreeViewModel allows three types and names out1 as
 * already linked. The asserts then check which items the view model offers, what MarkAll and
 * UnMarkAll tick, and what GetResultCollection returns.
 */
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using TCatSysManagerLib;
using Xunit;

namespace Tests.Alias013
{
    // Alias devices imported from the I/O tree: the import dialog's tree over the host's I/O
    // devices offers the FSoE modules of EtherCAT terminals and the KL safety terminals whose type
    // the project supports; items already linked are ticked and locked and not imported again.
    public class ImportFromIoTreeTests
    {
        /// <summary>
        /// The item is made with its parent and then added to the parent's children, so it can be
        /// reached from either side.
        /// </summary>
        private static TreeItem Add(TreeItem parent, string name, TREEITEMTYPES type, int subType)
        {
            var item = new TreeItem(parent.SystemManager, parent, name, type, subType);
            parent.AddChild(item);
            return item;
        }

        /// <summary>
        /// The vendor id goes into the box's XML as an eight-digit hex number: vendor 2 is written
        /// as #x00000002.
        /// </summary>
        private static TreeItem EtherCATTerminal(TreeItem device, string name, int vendorId)
        {
            TreeItem box = Add(device, name, TREEITEMTYPES.TREEITEMTYPE_BOX, 9099);
            box.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><VendorId>#x" + vendorId.ToString("X8") +
                           "</VendorId></Info></Slave></EtherCAT></TreeItem>");
            return box;
        }

        [Fact]
        public void OffersSupportedModulesAndTerminalsAndLocksLinkedOnes()
        {
            var sysMan = new SystemManager();
            TreeItem ioDevices = (TreeItem)sysMan.LookupTreeItem("TIID");
            TreeItem device = Add(ioDevices, "Device 1 (EtherCAT)", TREEITEMTYPES.TREEITEMTYPE_DEVICE, 111);
            // As asserted below, in1 maps to (Esi, 190, 2). The EL6900's module, subtype 999,
            // matches no allowed type.
            TreeItem in1 = Add(EtherCATTerminal(device, "Term 2 (EL1904)", 2), "Module 1", (TREEITEMTYPES)60, 190);
            TreeItem out1 = Add(EtherCATTerminal(device, "Term 3 (EL2904)", 2), "Module 1", (TREEITEMTYPES)60, 290);
            Add(EtherCATTerminal(device, "Term 4 (EL6900)", 2), "Module 1", (TREEITEMTYPES)60, 999);
            TreeItem coupler = Add(device, "Term 5 (BK1120)", TREEITEMTYPES.TREEITEMTYPE_BOX, 0);
            // This terminal sits under the coupler rather than directly under the device, and it
            // maps to (LegacyKL, 19, 0), a type the filter allows.
            TreeItem kl1904 = Add(coupler, "Term 6 (KL1904)", TREEITEMTYPES.TREEITEMTYPE_TERM, 1904);

            // ObjectIDs holds only out1's id, so out1 is the one item the view model treats as
            // linked.
            var filter = new SelectFromlOTreeFilter
            {
                AllowedTypes = new List<AliasDeviceType>
                {
                    new AliasDeviceType(AliasDeviceTypeEnum.Esi, 190, 2),
                    new AliasDeviceType(AliasDeviceTypeEnum.Esi, 290, 2),
                    new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 19, 0),
                },
                ObjectIDs = new List<uint> { out1.TreeItemId },
            };
            var viewModel = new SelectFromIOTreeViewModel(sysMan, filter);

            // There is a single top item, and the terminals appear as its children.
            Assert.Single(viewModel.Items);
            Assert.Equal(new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 19, 0), AliasDeviceType.FromITcSmTreeItem(kl1904));
            Assert.Equal(new AliasDeviceType(AliasDeviceTypeEnum.Esi, 190, 2), AliasDeviceType.FromITcSmTreeItem(in1));

            // After MarkAll, the result holds just in1 and kl1904: out1 is linked and is not
            // imported again, and the 999 module is not offered.
            viewModel.MarkAll();
            Assert.Equal(new ITcSmTreeItem[] { in1, kl1904 }, viewModel.GetResultCollection());

            // the unsupported module is not offered; the linked one stays ticked and locked
            Assert.Equal(new[] { "Term 2 (EL1904)", "Term 3 (EL2904)", "Term 5 (BK1120)" },
                viewModel.Items[0].Children.Select(c => c.Name));
            ItemViewModel linked = viewModel.Items[0].Children[1].Children.Single();
            // UnMarkAll leaves the locked linked module ticked, yet it still contributes nothing
            // to the result.
            viewModel.UnMarkAll();
            Assert.True(linked.IsCheckBoxMarked && !linked.IsCheckBoxMarkable);
            Assert.Empty(viewModel.GetResultCollection());
        }
    }
}
