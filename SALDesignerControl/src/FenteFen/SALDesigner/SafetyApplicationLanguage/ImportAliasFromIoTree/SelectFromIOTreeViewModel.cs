using System.Collections.Generic;
using System.Collections.ObjectModel;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// The import dialog's tree: one node per I/O device of the host ("TIID"), with the boxes,
    /// terminals and EtherCAT modules below it; devices without an item the filter allows are left
    /// out.
    /// </summary>
    public class SelectFromIOTreeViewModel
    {
        public SelectFromIOTreeViewModel(ITcSysManager4 sysManHierarchy, SelectFromlOTreeFilter filter)
        {
            Items = new ObservableCollection<ItemViewModel>();
            ITcSmTreeItem ioDevices = sysManHierarchy.LookupTreeItem("TIID");
            foreach (ITcSmTreeItem device in ioDevices)
            {
                if (device.ItemType != (int)ItemTypes.Device)
                    continue;
                var item = new BoxItemViewModel(device, null, filter);
                if (item.IsInFilter)
                    Items.Add(item);
            }
        }

        public ObservableCollection<ItemViewModel> Items { get; private set; }

        public void MarkAll()
        {
            foreach (ItemViewModel item in Items)
                item.MarkAll();
        }

        public void UnMarkAll()
        {
            foreach (ItemViewModel item in Items)
                item.UnMarkAll();
        }

        public List<ITcSmTreeItem> GetResultCollection()
        {
            var result = new List<ITcSmTreeItem>();
            foreach (ItemViewModel item in Items)
                result.AddRange(item.GetResultCollection());
            return result;
        }
    }
}
