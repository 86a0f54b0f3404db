using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Connection tab for PROFIsafe devices. Mapping of connection data is restricted by message
    /// size.
    /// </summary>
    public class ProfiSafeConnectionTabViewModel : SafeConnectionTabViewModel
    {
        #region Constructor
        private ProfiSafeAliasDevice AliasDevice
        {
            get
            {
                return this.mAliasDevice as ProfiSafeAliasDevice;
            }
        }

        public ProfiSafeConnectionTabViewModel(AliasDeviceViewModel parentViewModel, ProfiSafeAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceViewModelTabType.ConnectionTab;
        }
        #endregion Constructor

        #region Properties
        public override uint Watchdog
        {
            get
            {
                return (uint)this.AliasDevice.Watchdog;
            }
            set
            {
                // Unlike the legacy tab, a refused or unchanged value raises no notification.
                if (this.AliasDevice.Watchdog != value && value <= Int32.MaxValue && this.CanChange())
                {
                    var backupWatchdog = this.AliasDevice.Watchdog;
                    this.AliasDevice.Watchdog = (int)value;

                    // The stored value is checked after writing, and the previous one is restored
                    // if the device did not accept the request.
                    if (this.AliasDevice.Watchdog != value)
                    {
                        this.AliasDevice.Watchdog = backupWatchdog;
                    }

                    OnPropertyChanged("Watchdog");
                    OnChanged();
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
        #region Mapping methods
        /// <summary>
        /// See <see cref="SafeConnectionTabViewModel.CanMapInputsImpl"/>
        /// Determines whether its allowed to map connection input data in this view model.
        /// (For more information @see <see cref="SafeConnectionTabViewModel.CanMapInputsImpl"/> ).
        /// </summary>
        /// <returns>
        /// Gets a value which determines whether its allowed to map connection input data in this view model.
        /// If InputMessageSize is less or equal 4 then method returns false otherwise the base value.
        /// </returns>
        protected override bool CanMapInputsImpl
        {
            get
            {
                // Inputs can be mapped only when InputMessageSize exceeds 4. For example, a size
                // of 4 always disables mapping, whatever the base allows.
                return (AliasDevice.InputMessageSize > 4) && base.CanMapInputsImpl;
            }
        }

        /// <summary>
        /// See <see cref="SafeConnectionTabViewModel.CanMapOutputsImpl"/>.
        /// Determines whether its allowed to map connection output data in this view model.
        /// (For more information @see <see cref="SafeConnectionTabViewModel.CanMapOutputsImpl"/> ).
        /// </summary>
        /// <returns>
        /// Gets a value which determines whether its allowed to map connection output data in this view model.
        /// If OutputMessageSize is less or equal 4 then method returns false otherwise the base value.
        /// </returns>
        protected override bool CanMapOutputsImpl
        {
            get
            {
                // Same rule for outputs: OutputMessageSize must exceed 4.
                return (AliasDevice.OutputMessageSize > 4) && base.CanMapOutputsImpl;
            }
        }
        #endregion Mapping methods
    }
}
