/*
 * Row view model for a LegacyKlFsoeAliasDeviceIO that lets the user rename the IO through a
 * dialog; the name is the only value it writes back.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LegacyKlFsoeAliasDeviceIOViewModel : AliasDeviceIOViewModel
    {
        public LegacyKlFsoeAliasDeviceIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, LegacyKlFsoeAliasDeviceIO io)
            : base(parentViewModel, io)
        { }

        protected LegacyKlFsoeAliasDeviceIO IO
        {
            get { return AliasDeviceIO as LegacyKlFsoeAliasDeviceIO; }
        }

        public override bool CanEdit()
        {
            // Editing needs the parent tab and its device view model present with tabs enabled,
            // and an IO that already has a name.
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
            // The current data type and bit size are passed to the dialog, but only the returned
            // name is read back.
            CustomSafetyAliasDeviceIoMappingDialog.DataType dataType = new CustomSafetyAliasDeviceIoMappingDialog.DataType(IO.DataType, IO.BitSize);
            CustomSafetyAliasDeviceIoMappingDialog dialog = new CustomSafetyAliasDeviceIoMappingDialog(IO.Name, dataType);
            WindowHelper.ShowModal(dialog);

            if (dialog.DialogResult != null && dialog.DialogResult.Value && ParentViewModel.CanChange())
            {
                IO.Name = dialog.IoName;
                // Name is raised so bound cells refresh, then the parent marks the device as
                // changed.
                OnPropertyChanged("Name");
                ParentViewModel.OnChanged();
            }
        }
    }
}
