/*
 * Backs the Connections tab for custom FSoE alias devices. It exposes the watchdog, the TC2
 * connection type and a hex text for the safe user parameters. Each setter writes to the alias
 * device only when the value differs and CanChange allows it, then raises the affected properties
 * and calls OnChanged. The hex text lives in its own field, seeded in the constructor, while the
 * device holds the bytes. SafeParametersResult renders a read-only preview of the lengths and
 * parameter bytes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Class holding the content of the Connections tab. 
    /// </summary>
    public class CustomFsoeConnectionTabViewModel : SafeConnectionTabViewModel
    {
        #region Members

        /// <summary>
        /// Built on first read from the package's TC2 and logic connection types and cleared in
        /// OnAliasChanged, so the next read rebuilds it.
        /// </summary>
        private ObservableCollection<Tc2ConnectionTypeSetting> mTypeSettings;

        /// <summary>
        /// Holds the text exactly as entered, even when it has odd length and therefore put no
        /// bytes into the device.
        /// </summary>
        private string mSafeParametersString;

        #endregion

        #region Properties

        /// <summary>
        /// Casts the base field; yields null when that field is not a CustomFsoeAliasDevice.
        /// </summary>
        private CustomFsoeAliasDevice AliasDevice
        {
            get { return mAliasDevice as CustomFsoeAliasDevice; }
        }

        /// <summary>
        /// Gets or sets the watchdog time of the alias device.
        /// </summary>
        public override uint Watchdog
        {
            get
            {
                return (uint)this.AliasDevice.Watchdog;
            }
            set
            {
                // Skips the write when the value is unchanged, above Int32.MaxValue, or not
                // editable. After writing it reads the value back and restores the old one if the
                // device did not keep it, so the stored watchdog is either the new value or the
                // previous one.
                if (this.AliasDevice.Watchdog != value	//no update required
                   && value <= Int32.MaxValue           // out of range, will be handled with the dialog box in the common solution
                   && CanChange())
                {
                    int oldVal = this.AliasDevice.Watchdog;
                    // update and read back to verify 
                    this.AliasDevice.Watchdog = (int)value;
                    if (this.AliasDevice.Watchdog != value)
                        this.AliasDevice.Watchdog = oldVal;

                    // SafeParametersResult is raised too because its text shows the watchdog
                    // bytes.
                    OnPropertyChanged("Watchdog", "SafeParametersResult");
                    OnChanged();
                }
            }
        }

        public override bool HasTypeSettings
        {
            get
            {
                return true;
            }
        }

        public override bool TypeSettingsEnabled
        {
            get
            {
                return true;
            }
        }

        public override ObservableCollection<Tc2ConnectionTypeSetting> TypeSettings
        {
            get
            {
                if (mTypeSettings == null)
                {
                    mTypeSettings = new ObservableCollection<Tc2ConnectionTypeSetting>();

                    // Each entry's key becomes the setting id and its value the display name, with
                    // the two combined names below rewritten and every other value used unchanged.
                    foreach (var connectionType in ((SafetyApplicationLanguagePackage)this.AliasDevice.AliasDeviceDirectory.SafetyProjectNode.Package).TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes)
                    {
                        // Map names with slashes for now. Map real names to replacement strings.
                        // Slashes will be replaced later.
                        string name = connectionType.Value;
                        if (connectionType.Value == "EL6900EL6930")
                        {
                            name = "EL6900/EL6930";
                        }
                        else if (connectionType.Value == "EL6910EJ6910")
                        {
                            name = "EL6910/EJ6910";
                        }

                        var setting = new Tc2ConnectionTypeSetting((uint)connectionType.Key, name, true);
                        mTypeSettings.Add(setting);
                    }
                }

                return mTypeSettings;
            }
        }

        public override uint TypeSetting
        {
            get
            {
                return (uint)this.AliasDevice.Tc2ConnectionType;
            }
            set
            {
                // IsSafeParametersEnabled is raised as well, because it requires Tc2ConnectionType
                // to be 0.
                if ((int)value != this.AliasDevice.Tc2ConnectionType && CanChange())
                {
                    this.AliasDevice.Tc2ConnectionType = (int)value;

                    OnPropertyChanged("TypeSetting", "IsSafeParametersEnabled");
                    OnChanged();
                }
            }
        }

        public override bool IsSafeParametersVisible
        {
            get
            {
                return true;
            }
        }

        public override bool IsSafeParametersEnabled
        {
            get
            {
                // Example: with LinkingMode Manual, ConnectionMode not slave and Tc2ConnectionType
                // 0 the parameters are editable; switching the type to 1 disables them.
                return (TypeSettingsEnabled
                    && (false == (this.AliasDevice.LinkingMode == LinkingModeEnum.Local))
                    && (false == (this.AliasDevice.ConnectionMode == ConnectionModeEnum.slave))
                    && this.AliasDevice.Tc2ConnectionType == 0);
            }
        }

        public override string SafeParameters
        {
            get
            {
                return mSafeParametersString;
            }
            set
            {
                // The device list is cleared first and refilled only for non-empty, even-length
                // text, so entering "ABC" leaves the device with no parameter bytes while the
                // field still shows "ABC".
                if (value != mSafeParametersString && CanChange())
                {
                    mSafeParametersString = value;
                    this.AliasDevice.SafeUserParameters.Clear();
                    if (string.IsNullOrEmpty(value) == false && value.Length % 2 == 0)
                    {
                        byte[] parameter = ByteArrayHelper.FromHexBinaryString(value);
                        this.AliasDevice.SafeUserParameters.AddRange(parameter);
                    }

                    OnPropertyChanged("SafeParameters", "SafeParametersResult");
                    OnChanged();
                }
            }
        }

        public override string SafeParametersResult
        {
            get
            {
                // The watchdog is cut to 16 bits and the bytes are put in little-endian order on
                // every platform. Example: watchdog 100 prints "64 00 (100)", and 70000 becomes
                // 4464 and prints "70 11 (4464)".
                var watchdog = (UInt16)this.Watchdog;
                byte[] watchdogBytes = BitConverter.GetBytes(watchdog);

                if (false == BitConverter.IsLittleEndian)
                {
                    Array.Reverse(watchdogBytes);
                }

                // The parameter count is likewise cut to 16 bits and shown little-endian.
                var appParamLength = (UInt16)this.AliasDevice.SafeUserParameters.Count;                
                byte[] appParamLengthBytes = BitConverter.GetBytes(appParamLength);
                if (false == BitConverter.IsLittleEndian)
                {
                    Array.Reverse(appParamLengthBytes);
                }

                var result = new StringBuilder();

                result.Append("Comm. Param. Length: 02 00 (2)");
                result.AppendLine();

                result.AppendFormat("Watchdog: {0:x2} {1:x2} ({2})", watchdogBytes[0], watchdogBytes[1], watchdog);
                result.AppendLine();

                result.AppendFormat("Appl. Param. Length: {0:x2} {1:x2} ({2})", appParamLengthBytes[0], appParamLengthBytes[1], appParamLength);
                result.AppendLine();
                
                result.Append("Result:");
                
                // Bytes come from GetNonSraParameterBytes and are printed eight per line; a line
                // break goes before bytes 0, 8, 16 and so on, so the first byte already starts on
                // a new line after "Result:".
                int countBytes = 0;
                foreach (byte b in this.AliasDevice.GetNonSraParameterBytes())
                {
                    if (countBytes++ % 8 == 0)
                    {
                        result.AppendLine();
                    }
                    result.AppendFormat(" {0:x2}", b);
                }

                return result.ToString();
            }
        }

        #endregion

        #region Constructors

        public CustomFsoeConnectionTabViewModel(AliasDeviceViewModel parentViewModel, CustomFsoeAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab;
            // Seeds the editable text from the bytes the device holds when the tab is created.
            mSafeParametersString = ByteArrayHelper.ToHexBinaryString(aliasDevice.SafeUserParameters.ToArray());
        }

        #endregion

        #region AliasDeviceTabViewModel methods

        /// <summary>
        /// <see cref="AliasDeviceTabViewModel.OnAliasChanged(AliasDevice)"/>.
        /// </summary>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // The replacement device must have exactly the same concrete type; a subclass or
            // different type throws before the base class takes it over.
            if (aliasDevice.GetType() != this.AliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", this.AliasDevice.GetType().Name));
            }

            base.OnAliasChanged(aliasDevice);

            // Dropped so the type settings are rebuilt from the new device's package on next read.
            mTypeSettings = null;
        }

        #endregion
    }
}
