/*
 * Row view model for an IO whose underlying object is an EsiFsoeAliasDeviceIO, adding an info-data
 * mapping toggle and a rename dialog. Whether the toggle is enabled depends on the data type, the
 * target system's online view and the parent tab's three-state flags. Every accepted change is
 * reported to the parent tab.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LocalProcessIOViewModel : AliasDeviceIOViewModel
    {
        protected EsiFsoeAliasDeviceIO IO
        {
            get { return AliasDeviceIO as EsiFsoeAliasDeviceIO; }
        }

        public override bool MapInfoData
        {
            get
            {
                return IO.MapInfoData;
            }

            set
            {
                // Writes only when the value differs and the parent allows changes.
                if (value != MapInfoData && ParentViewModel.CanChange())
                {
                    IO.MapInfoData = value;
                    ParentViewModel.OnChanged();
                }
                // Raised even when the write was refused, so a bound control re-reads and shows
                // the stored value.
                OnPropertyChanged("MapInfoData");
            }
        }
        public override bool IsMapInfoDataEnabled
        {
            get
            {
                // An IO without a data type cannot map info data.
                if (string.IsNullOrWhiteSpace(DataType))
                {
                    return false;
                }
                // Each link of the chain is null-checked; while the online view is active the
                // toggle is disabled.
                if (AliasDeviceIO != null && AliasDeviceIO.AliasDevice != null && AliasDeviceIO.AliasDevice.AliasDeviceDirectory != null
                    && AliasDeviceIO.AliasDevice.AliasDeviceDirectory.SafetyProjectNode != null
                    && AliasDeviceIO.AliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler != null
                    && AliasDeviceIO.AliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
                {
                    return false;
                }
                // Otherwise enabled only when the parent's three-state flag for this IO's
                // direction is set.
                return (AliasDeviceIO.Direction == IoDirection.In && ParentViewModel.IsMapInputInfoDataThreeState)
                    || (AliasDeviceIO.Direction == IoDirection.Out && ParentViewModel.IsMapOutputInfoDataThreeState);
            }
        }

        public LocalProcessIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, IAliasDeviceIO io)
        : base(parentViewModel, io)
        {
        }

        public override bool CanEdit()
        {
            // Editing needs the parent chain present with tabs enabled, and an IO that already has
            // a name.
            if (ParentViewModel == null || ParentViewModel.AliasDeviceViewModel == null || ParentViewModel.AliasDeviceViewModel.AreTabsEnabled == false)
            {
                return false;
            }
            if (string.IsNullOrEmpty(IO.Name))
            {
                return false;
            }

            return true;
        }

        public override void Edit()
        {
            // Data type and bit size are passed in but not read back; only the name is stored on
            // acceptance.
            CustomSafetyAliasDeviceIoMappingDialog.DataType dataType = new CustomSafetyAliasDeviceIoMappingDialog.DataType(IO.DataType, IO.BitSize);
            CustomSafetyAliasDeviceIoMappingDialog dialog = new CustomSafetyAliasDeviceIoMappingDialog(IO.Name, dataType);
            WindowHelper.ShowModal(dialog);

            if (dialog.DialogResult != null && dialog.DialogResult.Value && ParentViewModel.CanChange())
            {
                IO.Name = dialog.IoName;
                OnPropertyChanged("Name");
                ParentViewModel.OnChanged();
            }
        }
    }
}
