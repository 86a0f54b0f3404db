namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using AX5805ConfigureFunctionCmdParameter = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.View.Ax5805ConfigureFunctionCmdParameter;
    using AX5805IoMappingDialog = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog.Ax5805IoMappingDialog;

    /// <summary>
    /// Provides a SpecialAx5805SafetyParametersTabViewModel.
    /// </summary>
    public class SpecialAx5805SafetyParametersTabViewModel : AliasDeviceTabViewModel
    {
        private bool mIsDisposed;

        /// <summary>
        /// Gets a list of all possible AliasDeviceTypes which can be handeled by this class.
        /// </summary>
        public static List<AliasDeviceType> PossibleAliasDeviceTypes = new List<AliasDeviceType>
        {
            new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x00010316, 2u),
            new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x00020316, 2u),
            new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x00010317, 2u),
            new AliasDeviceType(AliasDeviceTypeEnum.Esi, 0x00020317, 2u),
        };

        private EsiFsoeAliasDevice mAliasDevice;
        /// <summary>
        /// Cache of motor string items per zero-based axis; it holds references into
        /// SafetyUserParameters, so it must be rebuilt whenever the alias device is replaced.
        /// </summary>
        private Dictionary<int, List<ObjectTypeItem>> mAxisToMotorStringItems;

        private DelegateCommand mConfigureFunctionCmd;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecialAx5805SafetyParametersTabViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="aliasDevice"><see cref="EsiFsoeAliasDevice"/>The AliasDevice to edit.</param>
        public SpecialAx5805SafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice)
            : base(parentViewModel)
        {
            // Only the four ESI types listed in PossibleAliasDeviceTypes are accepted; any other
            // device type fails here, before any state is set.
            if (!PossibleAliasDeviceTypes.Contains(aliasDevice.Type) == true)
            {
                throw new ArgumentException("aliasDevice has to be a AX5805");
            }

            this.TabName = Resources.AliasDeviceEditor_SpecialAx5805SettingsTabName;
            this.mAliasDevice = aliasDevice;
            this.mAxisToMotorStringItems = new Dictionary<int, List<ObjectTypeItem>>();
            // The command receives a packed uint parameter; see CanEdit for how index and subindex
            // are read from it.
            this.mConfigureFunctionCmd = new DelegateCommand(
                (object param) => { this.Edit(param); },
                (object param) => { return this.CanEdit(param); });
        }

        /// <summary>
        /// Gets the group caption of the first axis.
        /// </summary>
        public string GroupHeaderAxis1
        {
            get { return Resources.AliasDeviceEditor_AxisHeader + (1).ToString(); }
        }

        /// <summary>
        /// Gets the group caption of the second axis.
        /// </summary>
        public string GroupHeaderAxis2
        {
            get { return Resources.AliasDeviceEditor_AxisHeader + (2).ToString(); }
        }

        /// <summary>
        /// Gets the text for the motor string.
        /// </summary>
        public string MotorStringLabel
        {
            get { return Resources.AliasDeviceEditor_MotorStringLabel; }
        }

        /// <summary>
        /// Gets the text for the maximum speed label.
        /// </summary>
        public string MaxValuesLabel
        {
            get { return Resources.AliasDeviceEditor_MaxValuesLabel; }
        }

        /// <summary>
        /// Gets the Device of the Alias.
        /// </summary>
        protected EsiFsoeAliasDevice AliasDevice
        {
            get { return this.mAliasDevice; }
        }

        /// <summary>
        /// Gets a value indicating whether the Axis 1 exists.
        /// </summary>
        public bool IsPresentAxis1
        {
            get { return this.IsNumberOfChannelsGreater(0); }
        }

        /// <summary>
        /// Gets a value indicating whether the Axis 2 exists.
        /// </summary>
        public bool IsPresentAxis2
        {
            get { return this.IsNumberOfChannelsGreater(1); }
        }

        /// <summary>
        /// Gets or sets the Motor String of Axis 1.
        /// </summary>
        public string MotorStringAxis1
        {
            get
            {
                return this.GetMotorStringOfAxis(0);
            }
            set
            {
                // Update internal Motor-strings if changed and allowed in the current state.
                if (this.GetMotorStringOfAxis(0) != value && this.CanChange() && this.SetMotorString(0, value))
                {
                    this.OnChanged();
                }

                this.OnPropertyChanged("MotorStringAxis1");
            }
        }

        /// <summary>
        /// Gets or sets the Motor String of Axis 2.
        /// </summary>
        public string MotorStringAxis2
        {
            get
            {
                return this.GetMotorStringOfAxis(1);
            }
            set
            {
                // Update internal Motor-strings if changed and allowed in the current state.
                if (this.GetMotorStringOfAxis(1) != value && this.CanChange() && this.SetMotorString(1, value))
                {
                    this.OnChanged();
                }

                this.OnPropertyChanged("MotorStringAxis2");
            }
        }

        /// <summary>
        /// Get the command to configure a Function which maybe is mapped to this SAFE Output.
        /// </summary>
        public ICommand ConfigureFunctionCmd
        {
            get { return this.mConfigureFunctionCmd; }
        }

        /// <summary>
        /// Indicates if the requested Axis exists.
        /// </summary>
        /// <param name="i">Zero-based index of the requested Axis.</param>
        /// <returns>True if the requested Axis existes.</returns>
        protected bool IsNumberOfChannelsGreater(int i)
        {
            return this.AliasDevice.Channels.Count > i;
        }

        /// <summary>
        /// Builds the Motor-String of the given <paramref name="axis"/>.
        /// </summary>
        /// <param name="axis">The axis whose Motor-String is built.</param>
        /// <returns>The Motor-String.</returns>
        protected string GetMotorStringOfAxis(int axis)
        {
            List<ObjectTypeItem> motorStringItems = this.GetMotorStringItems(axis);

            // A motor string needs exactly 16 subindex items of 2 bytes each, 32 bytes in all;
            // with any other count the axis shows an empty string.
            if (motorStringItems.Count != 0x10)
            {
                return string.Empty;
            }

            byte[] data = new byte[0x20];
            Array.Clear(data, 0, 0x20);

            foreach (ObjectTypeItem motorStringItem in motorStringItems)
            {
                // Subindex 1 holds bytes 0 and 1, subindex 16 holds bytes 30 and 31; for example
                // subindex 3 goes to offset (3-1)<<1 = 4.
                Array.Copy(motorStringItem.Data, 0, data, (motorStringItem.SubIndex - 1) << 1, 2);
            }

            // Unused bytes are zero, so trailing NULs are trimmed to give the visible text.
            return Encoding.ASCII.GetString(data).TrimEnd('\0');
        }

        /// <summary>
        /// Converts and registers the given <paramref name="toSet"/> to the corresponding Motor-String.
        /// </summary>
        /// <param name="axis">Axis to Set the Motor String.</param>
        /// <param name="toSet">The MotorString to set the given Axis to.</param>
        /// <returns>True if the <paramref name="toSet"/> can be converted correctly.</returns>
        protected bool SetMotorString(int axis, string toSet)
        {
            byte[] convertedMotorString;
            // Validation fills the full 32-byte buffer, zero padded, so shorter strings clear the
            // remaining items.
            bool result = this.CanConvertMotorString(axis, toSet, out convertedMotorString);

            if (result == false)
            {
                return result;
            }

            foreach (ObjectTypeItem item in this.GetMotorStringItems(axis))
            {
                byte[] data = new byte[0x2];
                // This is the reverse of the read mapping: each item takes the two bytes at offset
                // (SubIndex-1)*2.
                Array.Copy(convertedMotorString, (item.SubIndex - 1) << 1, data, 0, 0x2);
                item.Data = data;
            }

            return result;
        }

        /// <summary>
        /// Extracts the Motor-String Object Type Items for the given <paramref name="axis" />.
        /// </summary>
        /// <param name="axis">The axis to Extract the Motor-String.</param>
        /// <returns>List of Motor-String Object Type Items.</returns>
        protected List<ObjectTypeItem> GetMotorStringItems(int axis)
        {
            // Try read MotorString from buffer
            if (!this.mAxisToMotorStringItems.ContainsKey(axis))
            {
                // Get the MotorStrings.
                uint motorStringIndex = (uint)(0x00002001 + (axis * 0x0800));

                List<ObjectTypeItem> tmp = (from item in
                                                this.AliasDevice.SafetyUserParameters.Where(
                                                    (ObjectTypeItem item) => item.Index == motorStringIndex).Where(
                                                    (ObjectTypeItem item) => item.SubIndex != 0)
                                            orderby item.SubIndex ascending
                                            select item).ToList();
                // The cached list is reused until OnAliasChanged replaces the dictionary.
                this.mAxisToMotorStringItems[axis] = tmp;
            }

            return this.mAxisToMotorStringItems[axis];
        }

        /// <summary>
        /// Checks if the given <paramref name="toSet"/> can be converted to a byte-array representing a Motor-String.
        /// </summary>
        /// <param name="axis">The Axis of the Motor-String.</param>
        /// <param name="toSet">The Motor-String to Validate.</param>
        /// <param name="bytes">The Byte-Array representing the given Motor-String.</param>
        /// <returns>True, if the Motor-String can be converted and stored.</returns>
        protected bool CanConvertMotorString(int axis, string toSet, out byte[] bytes)
        {
            bytes = new byte[0x20];
            Array.Clear(bytes, 0, 0x20);

            // The text is cut to 32 characters before encoding. A longer input then no longer
            // matches the round trip and is rejected, and so is any non-ASCII character, which the
            // encoder replaces.
            byte[] utf8 = Encoding.ASCII.GetBytes(toSet.Substring(0, Math.Min(toSet.Length, 0x20)));
            string encodingResult = Encoding.ASCII.GetString(utf8);
            if (string.Compare(toSet, encodingResult) != 0)
            {
                return false;
            }

            // This is checked after encoding, so a valid string is still refused when the axis
            // lacks its 16 items.
            if (this.GetMotorStringItems(axis).Count != 0x10)
            {
                return false;
            }

            Array.Copy(utf8, bytes, utf8.Length);
            return true;
        }

        /// <summary>
        /// Can be executed if clicked.
        /// </summary>
        /// <param name="param">Can be null or object containing additional information.</param>
        /// <returns>True if the command can be executed.</returns>
        private bool CanEdit(object param)
        {
            bool result = param is AX5805ConfigureFunctionCmdParameter;

            result &= (this.AliasDeviceViewModel != null) && this.AliasDeviceViewModel.AreTabsEnabled;

            if (!result)
            {
                return result;
            }

            AX5805ConfigureFunctionCmdParameter typedParam = (AX5805ConfigureFunctionCmdParameter)param;
            // The parameter packs the object index in bits 16-31 and the subindex in bits 8-15;
            // for example 0x20010300 gives index 0x2001 and subindex 3. Bits 0-7 are ignored.
            uint index = ((uint)typedParam & 0xFFFF0000) >> 16;
            uint subIndex = ((uint)typedParam & 0x00FF00) >> 8;

            // The command is enabled only if the device really has the addressed object.
            result = this.AliasDevice.GetObjectTypeItem(index, subIndex) != null;

            return result;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="param">Can be null or object containing additional information.</param>
        private void Edit(object param)
        {
            // CanEdit is checked again because Execute can be called without a prior CanExecute.
            if (this.CanEdit(param) == false)
            {
                return;
            }

            if (!this.CanChange())
            {
                return;
            }

            AX5805ConfigureFunctionCmdParameter typedParam = (AX5805ConfigureFunctionCmdParameter)param;
            uint index = ((uint)typedParam & 0xFFFF0000) >> 16;
            uint subIndex = ((uint)typedParam & 0x00FF00) >> 8;
            AX5805IoMappingDialog dialog = new AX5805IoMappingDialog(this.AliasDevice, index, subIndex);

            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dialog);
            bool? tmp = dialog.DialogResult;

            // Changes are taken over only when the dialog was confirmed; a null or false result
            // leaves all parameters untouched.
            if (tmp != null && (bool)tmp)
            {
                foreach (ObjectTypeItem itemToTakeOver in dialog.SelectedParameters)
                {
                    // Selected items are matched to the device's own parameters by index and
                    // subindex; items with no match are skipped.
                    ObjectTypeItem updateItem = this.AliasDevice.SafetyUserParameters
                                                    .FirstOrDefault(up => (up.Index == itemToTakeOver.Index)
                                                                          && (up.SubIndex == itemToTakeOver.SubIndex));

                    if (updateItem != null)
                    {
                        updateItem.Data = itemToTakeOver.Data;
                    }
                }

                this.OnChanged();
            }
        }

        /// <summary>
        /// Refreshes bindings if the alias has changed.
        /// </summary>
        /// <param name="aliasDevice">The alias.</param>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != this.mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", this.mAliasDevice.GetType().Name));
            }

            if (PossibleAliasDeviceTypes.Contains(aliasDevice.Type) == false)
            {
                throw new ArgumentException("aliasDevice has to be a AX5805");
            }

            this.mAliasDevice = (EsiFsoeAliasDevice)aliasDevice;
            // The cache is dropped because its items belong to the previous device object.
            this.mAxisToMotorStringItems = new Dictionary<int, List<ObjectTypeItem>>();
        }

        /// <summary>
        /// Called in the dispose procedure. Event handler detaching happens here.
        /// </summary>
        /// <param name="disposing">If false, disposed resources are ignored.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!this.mIsDisposed)
                {
                    if (disposing && this.mConfigureFunctionCmd != null)
                    {
                        this.mConfigureFunctionCmd.Dispose();
                        this.mConfigureFunctionCmd = null;
                    }

                    this.mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
