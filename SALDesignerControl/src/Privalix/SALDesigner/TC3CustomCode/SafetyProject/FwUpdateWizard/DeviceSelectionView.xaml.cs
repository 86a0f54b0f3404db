using GeneralResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// Device selection page of the firmware update wizard; its view model is the DataContext.
    /// </summary>
    public partial class DeviceSelectionView : UserControl
    {
        public DeviceSelectionView()
        {
            InitializeComponent();
        }

        public string CancelLabel { get { return GeneralResources.GeneralStrings_Cancel; } }
    }
}
