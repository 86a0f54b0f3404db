using System.Linq;
using System.Windows.Controls;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.View;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Microsoft.VisualStudio.Shell;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    // Document view of an alias device: the control shows the tabs of the device's view model.
    public class AliasDeviceDocView : WindowPane
    {
        private AliasDeviceDocData mDocData;
        private AliasDeviceViewModel mViewModel;
        private AliasDeviceControl mControl;

        public AliasDeviceDocView(AliasDeviceDocData docData) : base(docData)
        {
            mDocData = docData;
            mViewModel = new AliasDeviceViewModel(mDocData);
            mControl = new AliasDeviceControl();
            mControl.DataContext = mViewModel;
            Content = mControl;
        }

        /// <summary>
        /// Selects the tab of the given type; the callers opened this view on the given device's
        /// document. A type the device has no tab for leaves the selection as it was.
        /// </summary>
        public void ActivateViewModel(AliasDeviceViewModelTabType tabTypeToNavigateTo, AliasDevice aliasDevice)
        {
            var tab = mViewModel.Tabs.FirstOrDefault(t => t.TabType == tabTypeToNavigateTo);
            if (tab != null)
            {
                ((TabControl)mControl.Content).SelectedItem = tab;
            }
        }

        /// <summary>
        /// The view model is disposed before the pane; base disposal runs even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (mViewModel != null)
                {
                    mViewModel.Dispose();
                    mViewModel = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
