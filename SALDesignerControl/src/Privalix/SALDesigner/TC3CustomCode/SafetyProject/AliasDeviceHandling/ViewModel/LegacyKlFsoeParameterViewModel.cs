/*
 * Shows one safe parameter of a legacy KL FSoE device as a row and lets the user edit its value.
 * Name, index and value are read straight from the parameter. Edit hands a copy of the bytes to
 * the byte array editor and writes it back only when the dialog is confirmed and the tab allows
 * changes; it then refreshes Value and reports the change to the tab.
 */
using System;
using System.Windows;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Row of the safe parameters of a legacy KL FSoE device: name, index and value, edited in the
    /// byte array editor.
    /// </summary>
    public class LegacyKlFsoeParameterViewModel : AliasDeviceBaseViewModel
    {
        private readonly LegacyKlFsoeSafetyParametersTabViewModel mTab;

        public LegacyKlFsoeParameterViewModel(LegacyKlFsoeSafetyParametersTabViewModel tab, LegacyKlFsoeAliasDeviceParameter parameter)
        {
            mTab = tab;
            Parameter = parameter;
        }

        public LegacyKlFsoeAliasDeviceParameter Parameter { get; private set; }

        public string Name
        {
            get { return Parameter.Name; }
        }

        public string Index
        {
            // For example, index 0x8000 with sub index 1 gives "0x8000:01".
            get { return String.Format("0x{0:X4}:{1:X2}", Parameter.Index, Parameter.SubIndex); }
        }

        public string Value
        {
            get { return Parameter.GetDataString(); }
        }

        public bool CanEdit()
        {
            return mTab.AliasDeviceViewModel != null && mTab.AliasDeviceViewModel.AreTabsEnabled;
        }

        public void Edit()
        {
            if (!CanEdit())
            {
                return;
            }
            // The editor works on a copy, so a cancelled dialog leaves Parameter.Data unchanged.
            byte[] data = (byte[])Parameter.Data.Clone();
            ByteArrayEditorDialog dialog = Parameter.IsEnum
                ? new ByteArrayEditorDialog(data, Parameter.BitSize, Parameter.EnumDictionary)
                : new ByteArrayEditorDialog(data, Parameter.BitSize);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowHelper.ShowModal(dialog);
            // CanChange is asked only after the modal dialog closes, right before the new bytes
            // are written.
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value && CanChange())
            {
                Parameter.Data = data;
                OnPropertyChanged("Value");
                OnChanged();
            }
        }

        public override bool CanChange()
        {
            return mTab.CanChange();
        }

        public override void OnChanged()
        {
            mTab.OnChanged();
        }
    }
}
