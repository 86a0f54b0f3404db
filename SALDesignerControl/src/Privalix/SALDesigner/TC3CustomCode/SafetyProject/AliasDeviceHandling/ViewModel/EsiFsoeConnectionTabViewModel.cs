/*
 * Connection-tab view model whose setters write the watchdog and CRC settings straight into the
 * alias device. On TwinSAFE SC connections, changing between connection types with a fixed CRC and
 * the custom CRC type saves or restores the custom generator polynomial and sets the polynomial
 * type to match. Crc reports the polynomial tied to the current mode, or the custom polynomial for
 * the custom-CRC master mode. EditCustomCrc opens a byte editor on the two bytes of the custom
 * polynomial. Each change is gated by CanChange and reported through OnChanged and
 * OnPropertyChanged.
 */
using System;
using System.Windows;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;


using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class EsiFsoeConnectionTabViewModel : SafeConnectionTabViewModel
    {
        /// <summary>
        /// Holds the custom polynomial while a fixed CRC type is selected, so switching back to the
        /// custom type restores it; it starts at 0 and lives only in this view model.
        /// </summary>
        private ushort mCustomGeneratorPolynomial;

        public EsiFsoeConnectionTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice)
           : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceViewModelTabType.ConnectionTab;
        }

        private EsiFsoeAliasDevice AliasDevice
        {
            // mAliasDevice comes from the base class; the as-cast yields null if it holds some
            // other device type.
            get { return mAliasDevice as EsiFsoeAliasDevice; }
        }

        public override uint Watchdog
        {
            get { return (uint)AliasDevice.Watchdog; }
            set
            {
                if (AliasDevice.Watchdog != value)
                {
                    // Values above Int32.MaxValue are refused because the device stores the
                    // watchdog as a signed int.
                    if (value <= Int32.MaxValue && CanChange())
                    {
                        var oldWatchdog = AliasDevice.Watchdog;

                        AliasDevice.Watchdog = (Int32)value;
                        // If the device does not keep the written value, the old one is put back;
                        // OnChanged is still raised.
                        if (AliasDevice.Watchdog != value)
                        {
                            AliasDevice.Watchdog = oldWatchdog;
                        }

                        OnChanged();
                    }

                    // Raised even when the value was refused, so the binding reads back the device
                    // value and drops the refused input.
                    OnPropertyChanged("Watchdog");
                }
            }
        }

        public override ConnectionTypeAndModeEnum ConnectionTypeAndMode
        {
            get
            {
                return base.ConnectionTypeAndMode;
            }
            set
            {
                // The mode is read back after the base setter runs, and only an actual change on
                // the device triggers the CRC handling.
                var oldValue = ConnectionTypeAndMode;

                base.ConnectionTypeAndMode = value;

                var newValue = ConnectionTypeAndMode;

                if (oldValue != newValue)
                {
                    if (AliasDevice.IsTwinSafeScConnection)
                    {
                        // Masking off the low byte yields the connection type, so two modes that
                        // differ only in their low byte share a type and need no CRC change.
                        var oldType = (ConnectionTypeEnum)((uint)oldValue & 0xFFFFFF00);
                        var newType = (ConnectionTypeEnum)((uint)newValue & 0xFFFFFF00);

                        if (oldType != newType)
                        {
                            // Saved before leaving the custom type, because the fixed types below
                            // overwrite the device polynomial with 0.
                            if (oldType == ConnectionTypeEnum.TwinSafeScCustomCrc)
                            {
                                mCustomGeneratorPolynomial = CustomCrc;
                            }

                            switch (newType)
                            {
                                case ConnectionTypeEnum.TwinSafeScCrc1:
                                case ConnectionTypeEnum.TwinSafeScCrc2:
                                case ConnectionTypeEnum.TwinSafeScCrc3:
                                case ConnectionTypeEnum.TwinSafeScCrc4:
                                case ConnectionTypeEnum.TwinSafeScCrc5:
                                case ConnectionTypeEnum.TwinSafeScCrc6:
                                case ConnectionTypeEnum.TwinSafeScCrc7:
                                case ConnectionTypeEnum.TwinSafeScCrc8:
                                    AliasDevice.CustomGeneratorPolynomial = 0;
                                    AliasDevice.CustomGeneratorPolynomialType = 1;
                                    break;
                                case ConnectionTypeEnum.TwinSafeScCustomCrc:
                                    AliasDevice.CustomGeneratorPolynomial = mCustomGeneratorPolynomial;
                                    AliasDevice.CustomGeneratorPolynomialType = 3;
                                    break;
                                // Any other connection type on an SC connection throws
                                // NotImplementedException.
                                default:
                                    throw new NotImplementedException(newType.ToString());
                            }

                            OnPropertyChanged("Crc");
                        }
                    }
                }
            }
        }

        public override ushort CustomCrc
        {
            get
            {
                // Connections that are not TwinSAFE SC report a custom polynomial of 0.
                return AliasDevice.IsTwinSafeScConnection
                    ? AliasDevice.CustomGeneratorPolynomial
                    : (ushort)0;
            }
        }

        public override ushort Crc
        {
            get
            {
                if (AliasDevice.IsTwinSafeScConnection)
                {
                    var mode = ConnectionTypeAndMode;

                    var poly = ConnectionTypeAndModeEnumExtensions.GetGeneratorPolynomial(mode);

                    // In custom-CRC master mode the polynomial stored on the device replaces the
                    // one the mode table gives.
                    if (mode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master)
                    {
                        poly = CustomCrc;
                    }

                    return poly;
                }

                return 0;
            }
        }

        public override bool CanEditCustomCrc()
        {
            return IsCustomCrcConnection && AliasDevice.IsTwinSafeScConnection;
        }

        public override void EditCustomCrc()
        {
            if (!CanEditCustomCrc())
            {
                return;
            }

            if (CanChange())
            {
                var oldValue = AliasDevice.CustomGeneratorPolynomial;

                // The new value is read from this same array after the dialog closes, using the
                // same machine byte order BitConverter used here.
                byte[] bytes = BitConverter.GetBytes(oldValue);

                // Two bytes give the editor a length of 16 bits.
                var dialog = new ByteArrayEditorDialog(bytes, bytes.Length * 8, false);

                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                WindowHelper.ShowModal(dialog);

                // Closing the dialog without a result, or with false, leaves the polynomial
                // untouched.
                if (dialog.DialogResult.HasValue)
                {
                    if (dialog.DialogResult.Value)
                    {
                        ushort newValue = BitConverter.ToUInt16(bytes, 0);

                        if (newValue != oldValue)
                        {
                            AliasDevice.CustomGeneratorPolynomial = newValue;

                            OnChanged();
                        }

                        // Crc is re-announced after any confirmed dialog, even when the value
                        // stayed the same.
                        OnPropertyChanged("Crc");
                    }
                }
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // Checked against the current device's type before the base class swaps in the new
            // device.
            if (aliasDevice.GetType() != AliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'{0}' is not of type '{1}'.", "aliasDevice", AliasDevice.GetType().Name));
            }

            base.OnAliasChanged(aliasDevice);
        }
    }
}
