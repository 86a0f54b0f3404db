using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    /// <summary>
    /// Root of the add-columns tree of the multi-setting editor: the items the user ticked, which
    /// become new columns.
    /// </summary>
    public partial class AddColumnsViewModel
    {
        public AddColumnsViewModel()
        {
            CheckedItems = new ObservableCollection<IAddColumnsItemViewModel>();
        }

        public ObservableCollection<IAddColumnsItemViewModel> CheckedItems { get; private set; }
    }
}
