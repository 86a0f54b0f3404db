/*
 * Connection tab for a LegacyKlFsoe alias device. It exposes the device's int watchdog as the uint
 * value the base tab works with, and it accepts a replacement alias only if it has the same
 * runtime type.
 */
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LegacyKlFsoeConnectionTabViewModel : SafeConnectionTabViewModel
    {
        #region Constructor
        public LegacyKlFsoeConnectionTabViewModel(AliasDeviceViewModel parentViewModel, LegacyKlFsoeAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceViewModelTabType.ConnectionTab;
        }

        private LegacyKlFsoeAliasDevice AliasDevice
        {
            get
            {
                return mAliasDevice as LegacyKlFsoeAliasDevice;
            }
        }
        #endregion Constructor

        #region Properties
        public override uint Watchdog
        {
            get
            {
                return (uint)AliasDevice.Watchdog;
            }
            set
            {
                if (AliasDevice.Watchdog != value)
                {
                    // Values above Int32.MaxValue, such as 3000000000, would wrap when cast to
                    // int. They are refused, and only the notification below fires, so the view
                    // rereads the stored value.
                    if (value <= Int32.MaxValue &&
                        CanChange())
                    {
                        var backupWatchdog = AliasDevice.Watchdog;
                        AliasDevice.Watchdog = (int)value;

                        // If the device reads back a value other than the one requested, the
                        // previous watchdog is restored before OnChanged is raised.
                        if (AliasDevice.Watchdog != value)
                        {
                            AliasDevice.Watchdog = backupWatchdog;
                        }

                        OnChanged();
                    }
                    OnPropertyChanged("Watchdog");
                }
            }
        }

        #endregion Properties

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != this.AliasDevice.GetType())
            {
                throw new ArgumentException(String.Format("'aliasDevice' is not of type '{0}'.",
                                                          this.AliasDevice.GetType().Name));
            }

            base.OnAliasChanged(aliasDevice);
        }
    }
}
